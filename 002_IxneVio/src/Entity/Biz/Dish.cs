/*
 * Models a menu dish with price, unit, barcode, sort order and a safety-stock threshold, plus
 * values derived for display. Both constructors fill every scalar field, and the parameterless one
 * uses placeholder values. The stock shortfall is computed from the linked stock-item collection
 * and clamped for display, and the image path is looked up in an Images folder on disk. Equality
 * and hashing use the same fields, so dishes that compare equal also hash alike.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace IxneVio.Entity.Biz
{
    public class Dish
    {
        /// <summary>
        /// Only the type's TypeNo is copied into DishTypeId, and the DishType reference stays
        /// unset. The price string goes through Convert.ToDecimal, so a null string gives 0 and
        /// non-numeric text throws.
        /// </summary>
        public Dish(string name, string code, string no, DishType type, string price, string unit, string barCode = "1234567891234")
        {
            DishName = name; 
            DishCode = code;
            DishNo = no;
            DishTypeId = type.TypeNo;
            Price = Convert.ToDecimal(price);
            Unit = unit;
            Barcode = barCode;
            Order = 9999;
        }

        public Dish()
        {
            DishName = "Unknow";
            DishCode = "Unknow";
            DishNo = "123456";
            DishTypeId = "1234";
            Price = 0.0M;
            Unit = "Unknow";
            Barcode = "1234567891234";
            Order = 9999;
        }

        public string DishName { get; set; }//菜名
        public string DishCode { get; set; }//菜品编码(简写)
        public string DishNo { get; set; }//菜编号

        public virtual DishType DishType { get; set; }

        public virtual ICollection<StockItem> StocksItems { get; set; }

        public string DishTypeId { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// The "F" format uses the current culture's default of two decimals, so 12.5 becomes
        /// "12.50".
        /// </summary>
        public string PriceStr { get { return Price.ToString("F"); } }
        public string Unit { get; set; }//单位
        public string Barcode { get; set; }//条码格式，与StockItem保持一致
        public int Order { get; set; }//排序号
        public int SafetyStock { get; set; }//安全库存

        public string ImagePath
        {
            get 
            {
                // The path is relative to the process's current directory. A found file comes back
                // as an absolute path, and a missing one falls back to the relative placeholder
                // path.
                if (File.Exists("Images/" + DishNo + ".jpg"))
                {
                    return Path.GetFullPath("Images/" + DishNo + ".jpg");
                }
                else
                {
                    return "Images/NoPhoto.png";
                }
            }
        }
        [JsonIgnore]
        public int NeedStock
        {
            get
            {
                // The shortfall is SafetyStock minus the item count, for example 5 - 3 = 2. It
                // goes negative when stock exceeds the threshold, and it is 0 when the collection
                // is null.
                if (StocksItems != null)
                {
                    return SafetyStock - StocksItems.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        [JsonIgnore]
        public int NeedStockDisplay
        {
            get
            {
                // Clamps NeedStock at zero, so with SafetyStock 5 and 7 items the -2 shows as 0.
                if (NeedStock >= 0)
                {
                    return NeedStock;
                }
                else
                {
                    return 0;
                }
            }
        }

        #region --- 重载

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

            // This check requires the exact same runtime type, so a subclass instance never equals
            // a plain Dish, even with identical fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Dish)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 chain wrap on overflow instead of throwing in a
            // checked build. Barcode, Order, SafetyStock and DishTypeId are left out, matching the
            // fields compared in Equals.
            unchecked
            {
                int hashCode = DishName != null ? DishName.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (DishCode != null ? DishCode.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DishNo != null ? DishNo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (DishType != null ? DishType.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Price.GetHashCode();
                hashCode = (hashCode * 397) ^ (Unit != null ? Unit.GetHashCode() : 0);
                return hashCode;
            }
        }

        public override string ToString()
        {
            return
                $"DishName: {DishName}, DishCode: {DishCode}, DishNo: {DishNo}, DishType: {DishType}, Price: {Price}, Unit: {Unit}, Barcode: {Barcode}";
        }

        #endregion

        protected bool Equals(Dish other)
        {
            // DishType is compared through its own Equals. The other dish must not be null, and
            // the object overload filters out nulls before calling this.
            return string.Equals(DishName, other.DishName) && string.Equals(DishCode, other.DishCode) && string.Equals(DishNo, other.DishNo) && Equals(DishType, other.DishType) && Price == other.Price && string.Equals(Unit, other.Unit);
        }
    }
}

/*
 * Describes a dish category by number and name, with a collection of its dishes. Equality and
 * hashing use only the number and name and ignore Dishes.
 */
using System.Collections.Generic;

namespace IxneVio.Entity.Biz
{
    public class DishType
    {
        public DishType(string number, string name)
        {
            TypeName = name;
            TypeNo = number;
        }

        public DishType()
        {
            // The parameterless form fills fixed placeholder values, so two default-built types
            // compare equal to each other.
            TypeName = "Unknow";
            TypeNo = "1234";
        }

        public string TypeNo { get; set; }

        public string TypeName { get; set; }

        public virtual ICollection<Dish> Dishes { get; set; }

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
            return Equals((DishType) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null number or name contributes 0 to the hash, which matches how Equals treats
                // nulls.
                return ((TypeNo?.GetHashCode() ?? 0) * 397) ^ (TypeName?.GetHashCode() ?? 0);
            }
        }

        public override string ToString()
        {
            return $"TypeNo: {TypeNo}, TypeName: {TypeName}";
        }

        protected bool Equals(DishType other)
        {
            // Ordinal, case-sensitive comparison, where two null numbers or two null names count
            // as matching.
            return string.Equals(TypeNo, other.TypeNo) && string.Equals(TypeName, other.TypeName);
        }
    }
}

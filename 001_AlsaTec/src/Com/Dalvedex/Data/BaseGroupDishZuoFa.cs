using System;

namespace Com.Dalvedex.Data
{
    public class BaseGroupDishZuoFa : Entity
    { 
        /// <summary>
        /// UID
        ///</summary>		
        public string UID{get;set;}
        /// <summary>
        /// DishID
        ///</summary>		
        public string DishID{get;set;}
        /// <summary>
        /// ZuoFaID
        ///</summary>		
        public string ZuoFaID{get;set;}
        /// <summary>
        /// AddPriceTypeID
        ///</summary>		
        public int AddPriceTypeID{get;set;}
        /// <summary>
        /// AddMoneyPer
        ///</summary>		
        public decimal AddMoneyPer{get;set;}
        /// <summary>
        /// GroupID
        ///</summary>		
        public int GroupID{get;set;}
        /// <summary>
        /// AddUser
        ///</summary>		
        public string AddUser{get;set;}
        /// <summary>
        /// AddTime
        ///</summary>		
        public DateTime AddTime{get;set;}
        /// <summary>
        /// UpdateUser
        ///</summary>		
        public string UpdateUser{get;set;}
        /// <summary>
        /// UpdateTime
        ///</summary>		
        public DateTime UpdateTime{get;set;}
        /// <summary>
        /// Memo
        ///</summary>		
        public string Memo{get;set;}
    }
}

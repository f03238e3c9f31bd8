using System;

namespace Com.Dalvedex.Data
{
    public class BaseDishCuXiaoDetail : Entity
    { 
        /// <summary>
        /// UID
        ///</summary>		
        public string UID{get;set;}
        /// <summary>
        /// StoreID
        ///</summary>		
        public int StoreID{get;set;}
        /// <summary>
        /// GroupID
        ///</summary>		
        public int GroupID{get;set;}
        /// <summary>
        /// CuXiaoUID
        ///</summary>		
        public string CuXiaoUID{get;set;}
        /// <summary>
        /// DishID
        ///</summary>		
        public string DishID{get;set;}
        /// <summary>
        /// Price
        ///</summary>		
        public decimal Price{get;set;}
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
    }
}

using System;

namespace Com.Dalvedex.Data
{
    public class BaseGroupDataCaiPuRelation : Entity
    { 
        /// <summary>
        /// UID
        ///</summary>		
        public string UID{get;set;}
        /// <summary>
        /// DataUID
        ///</summary>		
        public string DataUID{get;set;}
        /// <summary>
        /// CaiPuUID
        ///</summary>		
        public string CaiPuUID{get;set;}
        /// <summary>
        /// GroupID
        ///</summary>		
        public int GroupID{get;set;}
        /// <summary>
        /// StoreID
        ///</summary>		
        public int StoreID{get;set;}
        /// <summary>
        /// AddTime
        ///</summary>		
        public DateTime AddTime{get;set;}
        /// <summary>
        /// AddUser
        ///</summary>		
        public string AddUser{get;set;}
        /// <summary>
        /// UpdateTime
        ///</summary>		
        public DateTime UpdateTime{get;set;}
        /// <summary>
        /// UpdateUser
        ///</summary>		
        public string UpdateUser{get;set;}
        /// <summary>
        /// Price1
        ///</summary>		
        public decimal Price1{get;set;}
        /// <summary>
        /// Price2
        ///</summary>		
        public decimal Price2{get;set;}
        /// <summary>
        /// type
        ///</summary>		
        public string type{get;set;}
        /// <summary>
        /// CPSalePrice
        ///</summary>		
        public decimal CPSalePrice{get;set;}
        /// <summary>
        /// IsUseCPSalePrice
        ///</summary>		
        public bool IsUseCPSalePrice{get;set;}
    }
}

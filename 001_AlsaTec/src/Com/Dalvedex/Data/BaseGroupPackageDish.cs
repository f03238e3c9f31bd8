using System;

namespace Com.Dalvedex.Data
{
    public class BaseGroupPackageDish : Entity
    { 
        /// <summary>
        /// UID
        ///</summary>		
        public string UID{get;set;}
        /// <summary>
        /// GroupID
        ///</summary>		
        public int GroupID{get;set;}
        /// <summary>
        /// PackageID
        ///</summary>		
        public string PackageID{get;set;}
        /// <summary>
        /// DishID
        ///</summary>		
        public string DishID{get;set;}
        /// <summary>
        /// DishName
        ///</summary>		
        public string DishName{get;set;}
        /// <summary>
        /// UnitID
        ///</summary>		
        public string UnitID{get;set;}
        /// <summary>
        /// UnitName
        ///</summary>		
        public string UnitName{get;set;}
        /// <summary>
        /// DishNumber
        ///</summary>		
        public decimal DishNumber{get;set;}
        /// <summary>
        /// DishTZS
        ///</summary>		
        public decimal DishTZS{get;set;}
        /// <summary>
        /// ZuoFaID
        ///</summary>		
        public string ZuoFaID{get;set;}
        /// <summary>
        /// IfSelect
        ///</summary>		
        public bool IfSelect{get;set;}
        /// <summary>
        /// DisplayID
        ///</summary>		
        public int DisplayID{get;set;}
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

using System;

namespace Com.Dalvedex.Data
{
    public class BaseGroupPackageReplaceDish : Entity
    { 
        /// <summary>
        /// UID
        ///</summary>		
        public string UID{get;set;}
        /// <summary>
        /// PackageID
        ///</summary>		
        public string PackageID{get;set;}
        /// <summary>
        /// PackageDishID
        ///</summary>		
        public string PackageDishID{get;set;}
        /// <summary>
        /// ReplaceDishID
        ///</summary>		
        public string ReplaceDishID{get;set;}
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

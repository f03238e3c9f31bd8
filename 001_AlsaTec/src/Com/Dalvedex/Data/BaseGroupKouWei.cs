using System;

namespace Com.Dalvedex.Data
{
    public class BaseGroupKouWei : Entity
    { 
        /// <summary>
        /// UID
        ///</summary>		
        public string UID{get;set;}
        /// <summary>
        /// KWName
        ///</summary>		
        public string KWName{get;set;}
        /// <summary>
        /// KWCode
        ///</summary>		
        public string KWCode{get;set;}
        /// <summary>
        /// IsEnable
        ///</summary>		
        public bool IsEnable{get;set;}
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

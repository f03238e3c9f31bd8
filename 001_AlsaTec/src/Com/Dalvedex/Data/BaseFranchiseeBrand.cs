/*
 * Plain record for one brand row. As a subclass of Entity, its public properties become the
 * columns of the SQL that Entity builds, and its table name is the class name.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class BaseFranchiseeBrand : Entity
    { 
        public string UID{get;set;}
        public string BrandName{get;set;}
        public int StoreID{get;set;}
        public int GroupID{get;set;}
        public string StoreList{get;set;}
        public bool IsTongCunTongDui{get;set;}
        public string AddUser{get;set;}
        public DateTime AddTime{get;set;}
        public string UpdateUser{get;set;}
        public DateTime UpdateTime{get;set;}
    }
}

/*
 * Holds one named template record with a memo and the usual group, store and audit fields, as
 * plain get/set properties on an Entity subclass.
 */
using System;

namespace Com.Dalvedex.Data
{
    public class SCMYHBill : Entity
    {
        public string UID { get; set; }
        public int GroupID { get; set; }
        public int StoreID { get; set; }
        public string TemplateName { get; set; }
        public string Memo { get; set; }
        public string AddUser { get; set; }
        public DateTime AddTime { get; set; }
        public string UpdateUser { get; set; }
        public DateTime UpdateTime { get; set; }
    }
}
